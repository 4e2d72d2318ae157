/*
 * Shows a transaction's details in a bottom sheet by copying the DTO's amounts, ID, description,
 * sender and date into labels.
 */
using Miterex.Shared.Dtos;

namespace Miterex.Views.Componentes;

public partial class DetalheTransacaoBottomSheet : The49.Maui.BottomSheet.BottomSheet
{
	
	public DetalheTransacaoBottomSheet(TransationDto transation)
	{
		// Must run first, because the labels exist only afterwards.
		InitializeComponent();

		LabelNovoMontante.Text = transation.NovoMontante;
		LabelAntigoMontante.Text = transation.Montante;
		LabeltransactionId.Text = transation.TransactionId;
		LabelDescricao.Text = transation.Descricao;
		LabelNomeSender.Text = transation.NomeSender;
		LabelData.Text = transation.CreatedAtLong;
		}

}
